/*
 * Drives pan, zoom and an on-screen cursor image for an element showing remote content, using a
 * TransformGroup of a MatrixTransform followed by a CompositeTransform. Each move or scale step
 * first bakes the group's current value into the matrix, then writes only the new increment into
 * the composite, so the matrix carries the total. InitContentMargin must run before
 * OnWindowSizeChanged or ResetTransforms, because fitting divides by the ratio and size it stores,
 * and the transforms exist only after ResetTransforms. Gestures follow Start, Update and Complete
 * calls. Cursor drags near the window edges scroll the content, and completing a gesture can snap
 * the content back into view.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace IrisClientMetro
{
    public class Transformer
    {
        /// <summary>
        /// ttCursor drags move the cursor image; ttContent drags move the content itself.
        /// </summary>
        public enum TranslateType { ttCursor, ttContent };

        private TransformGroup m_transformGroup;
        private MatrixTransform m_previousTransform;
        /// <summary>
        /// Carries only the latest increment. Its CenterX and CenterY are set once per scale
        /// gesture and kept for later steps.
        /// </summary>
        private CompositeTransform m_compositeTransform;
        private UIElement m_uiElement;
        /// <summary>
        /// Last touch point of the current gesture. (-1,-1) marks that no point has been seen since
        /// StartScale.
        /// </summary>
        private Point m_ptPreviousTouch;

        private bool m_bIsScaling = false;
        private bool m_bEnableScaling = true;
        /// <summary>
        /// Requested pixels per fitted content pixel, set by InitContentMargin.
        /// </summary>
        private double m_fScaleRatioS2C;
        private Size m_sizeReqResolution;
        private Image m_imgCursor;

        private bool m_bIsContentMoving = false;
        /// <summary>
        /// Middle half of the window. Once the cursor crosses it towards an edge where CursorRegion
        /// is off-screen, MoveCursor scrolls the content instead of moving the cursor further.
        /// </summary>
        private Rect m_rctBoundaries2MoveContent;
        private double m_fScale;
        private Point m_ptElementPosition;
        private Thickness m_contentMargin;
        private Thickness m_scaledContentMargin;
        /// <summary>
        /// Window-space rectangle the content currently occupies. The cursor is confined to it, and
        /// CursorPosition maps against it.
        /// </summary>
        private Rect m_rctCursorRegion;

        /// <summary>
        /// Lets only the first valid UpdateScale of a gesture pick the zoom center.
        /// </summary>
        private bool m_bIsCenterSet = false;

        public bool IsScaling { get { return m_bIsScaling; } }
        public double TotalScale { get { return m_fScale; } set { m_fScale = value; } }
        public Point CursorPosition  // In view
        {
            get
            {
                // Maps the cursor's top-left offset inside CursorRegion proportionally onto the
                // element's DesiredSize. Example: region 341..1024, width 683 and cursor left 682
                // give 683*342/684 = 341.5.
                double fCurPosX = (m_uiElement.DesiredSize.Width * (m_imgCursor.Margin.Left - CursorRegion.Left + 1)) /
                                    (CursorRegion.Right - CursorRegion.Left + 1); 
                double fCurPosY = (m_uiElement.DesiredSize.Height * (m_imgCursor.Margin.Top - CursorRegion.Top + 1)) /
                                    (CursorRegion.Bottom - CursorRegion.Top + 1);
                App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("CursorPosition: x,y={0},{1},scale={2},left,top={3},{4},cursor region={5},{6},{7},{8},content margin={9},{10}", fCurPosX, fCurPosY, m_fScale, m_imgCursor.Margin.Left, m_imgCursor.Margin.Top, CursorRegion.Left, CursorRegion.Top, CursorRegion.Right, CursorRegion.Bottom, m_contentMargin.Left, m_contentMargin.Top));

                return new Point( fCurPosX, fCurPosY);
            }
        }        
        public Point ElementPosition { get { return m_ptElementPosition; } set { m_ptElementPosition = value; } }
        public Thickness ContentMargin { get { return m_contentMargin; } set { m_contentMargin = value; } }
        public Thickness TransformedContentMargin { get { return m_scaledContentMargin; } set { m_scaledContentMargin = value; } }
        public Rect CursorRegion { get { return m_rctCursorRegion; } set { m_rctCursorRegion = value; } }

        public Transformer( UIElement element, Image imgCursor )
        {
            m_uiElement = element;
            m_bIsScaling = false;
            m_bEnableScaling = true;
            m_imgCursor = imgCursor;
        }

        /// <summary>
        /// Discards earlier pan and zoom by starting from an identity matrix and a TotalScale of 1,
        /// then refits.
        /// </summary>
        public void ResetTransforms()
        {
            m_uiElement.RenderTransform = null;
            m_transformGroup = new TransformGroup();
            m_compositeTransform = new CompositeTransform();
            m_previousTransform = new MatrixTransform() { Matrix = Matrix.Identity };

            m_transformGroup.Children.Add( m_previousTransform );
            m_transformGroup.Children.Add( m_compositeTransform );
            m_uiElement.RenderTransform = m_transformGroup;

            m_fScale = 1;

            FitTheScreen();

            App.logManager.LogInput( this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("final size={0},{1},ratio s2c={2}", m_uiElement.RenderSize.Width, m_uiElement.RenderSize.Height, m_fScaleRatioS2C) );
        }

        /// <summary>
        /// Acts only near scale 1, from 0.95 to 1.05. Other scales go to MoveContentBackToScreen,
        /// which itself does nothing at or below 1.05.
        /// </summary>
        private void FitTheScreen()
        {
            if( m_uiElement == null )
            {
                return;
            }

            if( TotalScale >= 0.95 && TotalScale <= 1.05 )
            {
                FrameworkElement frameworkElement = m_uiElement as FrameworkElement;
                if( frameworkElement != null )
                {
                    // Example: a 1366x1536 request with ratio 2 sizes the element to 683x768.
                    frameworkElement.Width = m_sizeReqResolution.Width / m_fScaleRatioS2C;
                    frameworkElement.Height = m_sizeReqResolution.Height / m_fScaleRatioS2C;
                }

                double fContentW = App.ScreenResX;
                var fWinW = Window.Current.Bounds.Width;
                double fContentX = 0, fContentY = 0;
                // In a window narrower than the screen, the horizontal offset is pinned so the
                // content's left edge (offset plus left margin) sits at 0. If the content has
                // moved far enough left, its right edge is pinned to the window's right edge
                // instead. In a wider window the offset returns to 0.
                if( fWinW < fContentW )
                {
                    if( m_previousTransform.Matrix.OffsetX > -ContentMargin.Left )
                    {
                        App.logManager.Log( this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("FitTheScreen(): offsetX={0},content left={1}", m_previousTransform.Matrix.OffsetX, ContentMargin.Left ) );
                        fContentX = -m_previousTransform.Matrix.OffsetX - ContentMargin.Left;
                    }
                    else if( m_previousTransform.Matrix.OffsetX < fWinW - m_uiElement.DesiredSize.Width )
                    {
                        App.logManager.Log( this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("FitTheScreen(): win w={0},content w={1},pre offset X={2}", fWinW, m_uiElement.DesiredSize.Width, m_previousTransform.Matrix.OffsetX ) );
                        fContentX = -(m_uiElement.DesiredSize.Width + ContentMargin.Left - (fWinW - ContentMargin.Left)) - m_previousTransform.Matrix.OffsetX + ContentMargin.Left;
                    }
                }
                else 
                {
                    if( m_previousTransform.Matrix.OffsetX != 0 )
                    {
                        fContentX = -m_previousTransform.Matrix.OffsetX;
                    }
                }

                // Any vertical offset is always undone.
                if( m_previousTransform.Matrix.OffsetY != 0 )
                {
                    fContentY = -m_previousTransform.Matrix.OffsetY;
                }

                // MoveElement adds these deltas to the baked offset, so the resulting offset
                // equals the target, for example -ContentMargin.Left in the first branch.
                MoveElement( new Point( fContentX, fContentY ) );
            }
            else
            {
                MoveContentBackToScreen();
            }
        }

        private void MoveCursor( double fDeltaX, double fDeltaY )
        {
            // The cursor's position is its Margin's left and top. The delta is clamped first to
            // CursorRegion and then to the window, and the window bounds win if the two disagree.
            Thickness newMargin = new Thickness( m_imgCursor.Margin.Left + fDeltaX, m_imgCursor.Margin.Top + fDeltaY, 0, 0 );

            // The boundary for cursor to move
            if( newMargin.Left < CursorRegion.Left )
            {
                newMargin.Left = CursorRegion.Left;
            }
            else if( newMargin.Left > CursorRegion.Right )
            {
                newMargin.Left = CursorRegion.Right;
            }
            if( newMargin.Left < 0 )
            {
                newMargin.Left = 0;
            }
            else if( newMargin.Left >= Window.Current.Bounds.Width )
            {
                newMargin.Left = Window.Current.Bounds.Width - 1;
            }

            if( newMargin.Top < CursorRegion.Top )
            {
                newMargin.Top = CursorRegion.Top;
            }
            else if( newMargin.Top > CursorRegion.Bottom )
            {
                newMargin.Top = CursorRegion.Bottom;
            }
            if( newMargin.Top < 0 )
            {
                newMargin.Top = 0;
            }
            else if( newMargin.Top >= Window.Current.Bounds.Height )
            {
                newMargin.Top = Window.Current.Bounds.Height - 1;
            }
            App.logManager.LogInput( this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("MoveCursor(): new x,y={0},{1},cursor w,h={2},{3}", newMargin.Left, newMargin.Top, CursorRegion.Width, CursorRegion.Height) );

            //  Check if content moves
            double fSAdjustX = 0, fSAdjustY = 0;
            double fCuLeft = CursorRegion.Left;
            double fCuTop = CursorRegion.Top;
            double fCuRight = CursorRegion.Right;
            double fCuBottom = CursorRegion.Bottom;
            double winwidth = Window.Current.Bounds.Width;
            double winheight = Window.Current.Bounds.Height;

            // Where CursorRegion extends past the window, a cursor crossing the inner boundary is
            // held there and the overshoot scrolls the content. The scroll is capped at how far
            // the region is off-screen. Example: window 1000 wide, boundary left 250, region left
            // -100; a new left of 200 scrolls 50, and one of 100 scrolls only 100.
            if( CursorRegion.Left < 0 )
            {
                if( newMargin.Left < m_rctBoundaries2MoveContent.Left ) // move content right
                {
                    fSAdjustX = m_rctBoundaries2MoveContent.Left - newMargin.Left;
                    if( fSAdjustX > Math.Abs(CursorRegion.Left) )
                    {
                        fSAdjustX = Math.Abs(CursorRegion.Left );
                    }
                    newMargin.Left = m_rctBoundaries2MoveContent.Left;
                }
            }
            if( CursorRegion.Top < 0 )
            {
                if( newMargin.Top < m_rctBoundaries2MoveContent.Top ) // move content down
                {
                    fSAdjustY = m_rctBoundaries2MoveContent.Top - newMargin.Top;
                    if( fSAdjustY > Math.Abs( CursorRegion.Top ) )
                    {
                        fSAdjustY = Math.Abs( CursorRegion.Top);
                    }
                    newMargin.Top = m_rctBoundaries2MoveContent.Top;
                }
            }

            // Right and bottom adjustments are negative and replace any left or top one computed
            // above.
            if( CursorRegion.Right > winwidth )
            {
                if( newMargin.Left > m_rctBoundaries2MoveContent.Right ) // move content left
                {
                    fSAdjustX = m_rctBoundaries2MoveContent.Right - newMargin.Left;
                    if( Math.Abs( fSAdjustX ) > CursorRegion.Right - winwidth )
                    {
                        fSAdjustX = -(CursorRegion.Right - winwidth);
                    }
                    newMargin.Left = m_rctBoundaries2MoveContent.Right;
                }
            }
            if( CursorRegion.Bottom > winheight )
            {
                if( newMargin.Top > m_rctBoundaries2MoveContent.Bottom ) // move content up
                {
                    fSAdjustY = m_rctBoundaries2MoveContent.Bottom - newMargin.Top;
                    if( Math.Abs( fSAdjustY ) > CursorRegion.Bottom - winheight )
                    {
                        fSAdjustY = -(CursorRegion.Bottom - winheight);
                    }
                    newMargin.Top = m_rctBoundaries2MoveContent.Bottom;
                }
            }

            fCuLeft += fSAdjustX;
            fCuTop += fSAdjustY;
            fCuRight += fSAdjustX;
            fCuBottom += fSAdjustY;


            m_imgCursor.Margin = newMargin;

            // CursorRegion is shifted by the same amount as the content, so it keeps matching the
            // content's window position.
            CursorRegion = new Rect( new Point( fCuLeft, fCuTop ), new Point( fCuRight, fCuBottom ) );
            MoveElement( new Point( fSAdjustX, fSAdjustY ) );

            App.logManager.LogInput( this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("MoveCursor(): new cursor region={0},{1},{2},{3}", CursorRegion.Left, CursorRegion.Top, CursorRegion.Right, CursorRegion.Bottom) );
        }

        /// <summary>
        /// Slides zoomed content so it leaves no avoidable empty band at the window edges, then
        /// makes the moved content bounds the new CursorRegion.
        /// </summary>
        private void MoveContentBackToScreen()
        {
            if( TotalScale <= 1.05 ) // Don't do this when scale is close to 1.
            {
                return;
            }

            /**************************************/
            /*
                1. Move all visible areas in the screen.
                2. Move the content when it's clipped.
             */
            /**************************************/
            double fWinW = Window.Current.Bounds.Width, fWinH = Window.Current.Bounds.Height;

            // Baking the group first makes TransformPoint see the full current transform.
            m_previousTransform.Matrix = m_transformGroup.Value;
            Point ptBegPt, ptEndPt;
            ptBegPt = m_previousTransform.TransformPoint( new Point( 0, 0 ) );
            ptBegPt.X += ContentMargin.Left;
            ptBegPt.Y += ContentMargin.Top;

            ptEndPt = m_previousTransform.TransformPoint( new Point( m_uiElement.DesiredSize.Width - 1, m_uiElement.DesiredSize.Height - 1) );
            ptEndPt.X += ContentMargin.Left;
            ptEndPt.Y += ContentMargin.Top;
            App.logManager.LogInput( this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("MoveContentBackToScreen(): transformed pt1={0},{1},pt2={2},{3},window w,h={4},{5}", ptBegPt.X, ptBegPt.Y, ptEndPt.X, ptEndPt.Y, fWinW, fWinH) );
            double deltaX = 0, deltaY = 0;

            // When one edge is off-screen and the opposite edge leaves a gap, the shift is the
            // smaller of the overhang and the gap, so neither edge overshoots. Example: width 1000
            // with edges at -100 and 900 leaves a gap of 99, so deltaX is 99 and the edges become
            // -1 and 999.
            if( ptBegPt.X < 0 && ptEndPt.X < fWinW - 1 )
            {
                if( -ptBegPt.X > fWinW - 1 - ptEndPt.X )
                {
                    deltaX = fWinW - 1 - ptEndPt.X;
                }
                else
                {
                    deltaX = -ptBegPt.X;
                }
            }
            else if( ptBegPt.X > 0 && ptEndPt.X >= fWinW )
            {
                if( ptBegPt.X > ptEndPt.X - fWinW )
                {
                    deltaX = -(ptEndPt.X - fWinW);
                }
                else 
                {
                    deltaX = -ptBegPt.X;
                }
            }
            if( ptBegPt.Y < 0 && ptEndPt.Y < fWinH - 1 )
            {
                if( -ptBegPt.Y > fWinH -1 - ptEndPt.Y )
                {
                    deltaY = fWinH - 1 - ptEndPt.Y;
                }
                else
                {
                    deltaY = -ptBegPt.Y;
                }
            }
            else if( ptBegPt.Y > 0 && ptEndPt.Y >= fWinH )
            {
                if( ptBegPt.Y > ptEndPt.Y - fWinH )
                {
                    deltaY = -(ptEndPt.Y - fWinH);
                }
                else
                {
                    deltaY = -ptBegPt.Y;
                }
            }
            // The same shift is applied to the corner points, so the new CursorRegion matches the
            // moved content.
            MoveElement( new Point( deltaX, deltaY ) );

            ptBegPt.X += deltaX;
            ptBegPt.Y += deltaY;
            ptEndPt.X += deltaX;
            ptEndPt.Y += deltaY;

            CursorRegion = new Rect( ptBegPt, ptEndPt );
        }

        /// <summary>
        /// Accepts a step only if the resulting total scale is above 0.5 and at most 2.0.
        /// </summary>
        public bool IsScaleValid( double fDeltaScale )
        {
            double fTmpScale = TotalScale * fDeltaScale;

            return (fTmpScale > 0.5 && fTmpScale <= 2.0 );
        }

        #region Scale
        public void StartScale( Point pt )
        {
            if( !m_bEnableScaling )
            {
                return;
            }

            // A gesture already in progress is completed, content adjustment included, before the
            // new one starts.
            if( m_bIsScaling )
            {
                App.logManager.LogInput( this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("StartScale(): m_bIsScaling=true xxxxx") );
                CompleteScale(true);
            }
            else
            {
                m_bIsScaling = true;
            }
            m_bIsCenterSet = false;
            // The (-1,-1) marker makes the first UpdateScale apply no translation.
            m_ptPreviousTouch = new Point( -1, -1 );
        }
        public void CompleteScale( bool bToAdjustContent = true )
        {
            if( !m_bEnableScaling )
            {
                return;
            }

            if( m_bIsScaling )
            {
                m_bIsScaling = false;
                // With false, only the flag is cleared, and the content stays where the gesture
                // left it.
                if( !bToAdjustContent )
                {
                    return;
                }
                var fWinW = Window.Current.Bounds.Width;
                var fWinH = Window.Current.Bounds.Height;
                // Below 1.05, the whole view is reset through OnWindowSizeChanged, which sets the
                // scale back to 1. Otherwise the zoomed content is only slid back into view.
                if( TotalScale < 1.05 )
                {   // No enable move content, resume to origional scale.
                    OnWindowSizeChanged( new Size( fWinW, fWinH ) );
                }
                else
                {
                    MoveContentBackToScreen();
                }
            }
        }
        public void UpdateScale( double fDeltaScale, Point pt, bool bUsingTouchAsCenter = false )
        {
            if( !m_bEnableScaling )
            {
                return;
            }

            double fScaleRatio = 1;

            // Baking first keeps earlier steps when the composite is overwritten below, and lets
            // the center be computed in current screen space.
            m_previousTransform.Matrix = m_transformGroup.Value;

            // An out-of-range step leaves the scale ratio at 1, so only the pan part of this
            // update takes effect.
            if( IsScaleValid( fDeltaScale ) )
            {
                m_fScale *= fDeltaScale;
                Point pOrigin = new Point();
                if( bUsingTouchAsCenter )
                {
                    pOrigin = m_previousTransform.TransformPoint( pt );
                    App.logManager.LogInput( this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("UpdateScale(): pt={0},{1},center={2},{3},scale={4},delta scale={5}", pt.X, pt.Y, pOrigin.X, pOrigin.Y, m_fScale, fDeltaScale ) );
                }
                else
                {
                    pOrigin = m_previousTransform.TransformPoint( CursorPosition );
                    App.logManager.LogInput( this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("UpdateScale(): pt={0},{1},center={2},{3},scale={4},delta scale={5}", CursorPosition.X, CursorPosition.Y, pOrigin.X, pOrigin.Y, m_fScale, fDeltaScale ) );
                }
                // Later updates keep this first center even if the touch point moves.
                if( !m_bIsCenterSet )
                {
                    m_compositeTransform.CenterX = pOrigin.X;
                    m_compositeTransform.CenterY = pOrigin.Y;
                    m_bIsCenterSet = true;
                }
                fScaleRatio = fDeltaScale;
            }

            double fDeltaX = 0, fDeltaY = 0;
            if( m_ptPreviousTouch.X >= 0 && m_ptPreviousTouch.Y >= 0 )
            {
                fDeltaX = pt.X - m_ptPreviousTouch.X;
                fDeltaY = pt.Y - m_ptPreviousTouch.Y;
                App.logManager.LogInput( this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("UpdateScale(): delta x,y={0},{1}", fDeltaX, fDeltaY) );

                // Finger motion is multiplied by TotalScale, so at scale 1.5 a 10-pixel move
                // translates 15.
                fDeltaX = fDeltaX * TotalScale;
                fDeltaY = fDeltaY * TotalScale;

            }

            MoveAndScaleElement( new Point( fDeltaX, fDeltaY ), fScaleRatio, fScaleRatio);

            m_ptPreviousTouch = pt;
        }
        #endregion Scale

        #region Move

        public void StartTranslate( Point pt, TranslateType type = TranslateType.ttCursor )
        {
            if( type == TranslateType.ttCursor )
            {
                m_bIsContentMoving = false;
            }
            else
            {
                m_bIsContentMoving = true;
            }

            m_ptPreviousTouch = pt;
        }

        public void CompleteTranslate()
        {
            // Only content drags snap back through FitTheScreen; cursor drags leave the layout as
            // it is.
            if( m_bIsContentMoving )
            {
                m_bIsContentMoving = false;
                FitTheScreen();
            }
        }

        public void UpdateTranslate( Point ptVelocities, Point pt )
        {
            if( m_bIsContentMoving )
            {
                // Content mode translates the element directly by the scaled finger motion.
                double fDeltaX = (pt.X - m_ptPreviousTouch.X) * TotalScale;
                double fDeltaY = (pt.Y - m_ptPreviousTouch.Y) * TotalScale;

                App.logManager.LogInput( this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("ContentUpdateTranslate(): delta={0},{1},x={2} to {3}, velocity X={4}", fDeltaX, fDeltaY, m_ptPreviousTouch.X, pt.X, ptVelocities.X) );

                MoveElement( new Point( fDeltaX, fDeltaY ) );
                m_ptPreviousTouch = pt;
            }
            else
            {
                // Cursor mode moves the cursor image, which may in turn scroll the content near
                // the window edges.
                double fDeltaX = (pt.X - m_ptPreviousTouch.X) * TotalScale;
                double fDeltaY = (pt.Y - m_ptPreviousTouch.Y) * TotalScale;

                App.logManager.LogInput( this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("UpdateTranslate(): delta={0},{1},x={2} to {3}, velocity X={4}", fDeltaX, fDeltaY, m_ptPreviousTouch.X, pt, ptVelocities.X) );

                MoveCursor( fDeltaX, fDeltaY );

                m_ptPreviousTouch = pt;
            }
        }

        public void MoveElement( Point pt )
        {
            MoveAndScaleElement( pt );
        }

        /// <summary>
        /// Bakes the current group into the matrix, then makes the composite hold just this step,
        /// so successive calls accumulate. Scaling uses the center last set by UpdateScale.
        /// </summary>
        public void MoveAndScaleElement( Point pt, double fScaleX = 1, double fScaleY = 1 )
        {
            m_previousTransform.Matrix = m_transformGroup.Value;
            App.logManager.LogInput( this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("MoveElement(): Delta={0},{1}", pt.X, pt.Y) );
            m_compositeTransform.ScaleX = fScaleX;
            m_compositeTransform.ScaleY = fScaleY;
            m_compositeTransform.TranslateX = pt.X;
            m_compositeTransform.TranslateY = pt.Y;
        }
        #endregion Move

        /// <summary>
        /// Fits the requested resolution to the screen by the larger ratio, truncating sizes and
        /// margins to whole pixels and keeping margins non-negative. Example: 1366x1536 on 1366x768
        /// gives ratio 2, content 683x768, margins 341 and 0, and CursorRegion (341, 0, 683, 768).
        /// </summary>
        public void InitContentMargin( double fReqW, double fReqH )
        {
            double fSRatio;
            double fMW = 0, fMH = 0;

            double fSRatioW = fReqW / App.ScreenResX;
            double fSRatioH = fReqH / App.ScreenResY;
            if( fSRatioW > fSRatioH )
            {
                fSRatio = fSRatioW;
            }
            else
            {
                fSRatio = fSRatioH;
            }

            // The cursor region is the content rectangle, inside the margins.
            double fCRectW = Math.Truncate(fReqW / fSRatio);
            double fCRectH = Math.Truncate(fReqH / fSRatio);
            fMW = Math.Truncate((App.ScreenResX - fReqW / fSRatio) / 2);
            fMH = Math.Truncate((App.ScreenResY - fReqH / fSRatio) / 2);

            m_fScaleRatioS2C = fSRatio;
            m_sizeReqResolution.Width = fReqW;
            m_sizeReqResolution.Height = fReqH;

            if( fMW < 0 )
            {
                fMW = 0;
            }
            if( fMH < 0 )
            {
                fMH = 0;
            }
            m_contentMargin = new Thickness( fMW, fMH, fMW, fMH );
            CursorRegion = new Rect( fMW, fMH, fCRectW, fCRectH );
        }

        /// <summary>
        /// Puts the cursor image's top-left corner, not its middle, at the window center. Without a
        /// cursor image nothing happens.
        /// </summary>
        public void MoveCursorToWindowCenter()
        {
            if( m_imgCursor != null )
            {
                m_imgCursor.Margin = new Thickness( Window.Current.Bounds.Width / 2, Window.Current.Bounds.Height / 2, 0, 0 );
            }
        }

        /// <summary>
        /// Resets pan and zoom, rebuilds CursorRegion for the new width, and derives the scroll
        /// boundary from the current window bounds rather than from sizeNew.
        /// </summary>
        public void OnWindowSizeChanged( Size sizeNew )
        {
            ResetTransforms();

            // If the window is narrower than the screen, the region starts at the origin with the
            // screen size minus margins. Otherwise it runs from the margins to the new size minus
            // margins.
            if( sizeNew.Width < App.ScreenResX )
            {
                m_bEnableScaling = true;
                CursorRegion = new Rect( new Point( 0, 0 ), new Point( App.ScreenResX - ContentMargin.Left - ContentMargin.Right, App.ScreenResY - ContentMargin.Top - ContentMargin.Bottom ) );
            }
            else
            { // Put content to the center of the window
                m_bEnableScaling = true;
                CursorRegion = new Rect( new Point(ContentMargin.Left, ContentMargin.Top), new Point( sizeNew.Width - ContentMargin.Right, sizeNew.Height - ContentMargin.Bottom) );
            }
            double fWinW = Window.Current.Bounds.Width;
            double fWinH = Window.Current.Bounds.Height;

            // Example: a 1000x800 window gives a boundary from (250, 200) to (750, 600).
            m_rctBoundaries2MoveContent = new Rect( new Point( fWinW / 4, fWinH / 4 ), new Point( fWinW * 3 / 4, fWinH * 3 / 4) );
        }
    }
}
